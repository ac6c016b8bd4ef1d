// 列表行的光棒效果：ovr 移入，out 移出，clk 点击
function light_bar(tr, act) {
    if (act == 'ovr') tr.style.backgroundColor = '#ffffcc';
    if (act == 'out' && !tr.clicked) tr.style.backgroundColor = '';
    if (act == 'clk') { tr.clicked = !tr.clicked; tr.style.backgroundColor = tr.clicked ? '#ccffcc' : '#ffffcc'; }
}
